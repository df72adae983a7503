/*
 * Shows the player's present box as a scrolling list and receives presents either one at a time or
 * in bulk. Initialize fetches the list from the server, IsInitializeEnd waits for it, and Begin
 * sets up the buttons, the count label and the empty/non-empty display. Every frame, Update maps a
 * pool of six PresentNode objects onto the rows near the scroll position; m_UseIndex records which
 * array index each node shows. After a receive, the cards in the result are sorted into new,
 * awakened and sold lists. These drive a chain: an optional gacha effect, then the result popup,
 * the awakening popup and the sale popup, after which the lists are cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson.CalreTo;

public class HomeMenuPresent : MenuBaseSingleton<HomeMenuPresent>
{
    /// <summary>
    /// Only this many row objects are ever created; rows further away reuse them as the list
    /// scrolls.
    /// </summary>
    private const int ViewNodeNumMax = 6;
    /// <summary>
    /// Vertical pitch of one row in scroll units; GetViewTopNodeIndex also uses the same value 146
    /// written out literally.
    /// </summary>
    private const int NodeHeight = 146;
    /// <summary>
    /// Sent as the count for a bulk receive; which presents are taken is decided by the server
    /// response.
    /// </summary>
    private const int GetBunchNum = 30;
    /// <summary>
    /// Used only as the denominator of the count label.
    /// </summary>
    private const int PresentMax = 200;

    [SerializeField]
    private Transform m_Pivot;
    [SerializeField]
    private OnClickCallAction m_GetBunchButton;
    [SerializeField]
    private OnClickCallAction m_UnitFilterButton;
    [SerializeField]
    private UISprite m_UnitFilterCheck;
    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    private UIScrollView m_ScrollView;
    [SerializeField]
    private UILabel m_Count;
    [SerializeField]
    private UIWidget m_TotalSize;
    [SerializeField]
    private GameObject objectON;
    [SerializeField]
    private GameObject objectOFF;
    [SerializeField]
    private UILabel MyHelpMessage;

    /// <summary>
    /// Pool of row objects, grown to ViewNodeNumMax by InitNode and destroyed by Terminate.
    /// </summary>
    private List<PresentNode> m_Nodes = new List<PresentNode>();
    /// <summary>
    /// These three lists are filled by GetNewCardList and emptied by ResetGetUnitList at the end of
    /// the popup chain, or by Terminate.
    /// </summary>
    private List<MasterCardContainer> m_NewCardList = new List<MasterCardContainer>();		//	獲得したユニット一覧(新規ユニットのみ)
    private List<MasterCardContainer> m_AwakeCardList = new List<MasterCardContainer>();	//	獲得したユニット一覧(覚醒に使ったユニット)
    private List<MasterCardContainer> m_PayoutCardList = new List<MasterCardContainer>();	//	獲得したユニット一覧(売却したユニット)

    /// <summary>
    /// Kept parallel to m_Nodes: entry i is the index into MyPresentContainers that node i shows,
    /// or -1 when node i is free.
    /// </summary>
    private List<int> m_UseIndex = new List<int>();					//	ノードに割り当てた配列のIndex情報

    /// <summary>
    /// Null until the first fetch completes, which IsInitializeEnd treats as not ready; each
    /// receive response replaces it.
    /// </summary>
    PresentContainer[] MyPresentContainers;							//	プレゼント一覧
    /// <summary>
    /// Holds the results of the most recent receive; GetNewCardList reads it, and the bulk message
    /// counts its entries.
    /// </summary>
    ReceiveContentsResultContainer[] MyReceiveContentsResultContainers;	//	受け取り結果コンテナ

    /// <summary>
    /// Awake sets it to MyPageTransControl.Instance.Back; Begin hands it to the status bar and Prev
    /// invokes it.
    /// </summary>
    public Action m_Return = null;       //戻る処理

    public static HomeMenuPresent GetInstance()
    {
        return GetInstance("Prefabs/MyPage/Home/PresentMenu");
    }

    public override MenuManagerBase Manager
    {
        get { return HomeMenuManager.GetInstance(); }
    }

    private void GetPresentList()
    {
        // Clearing the list makes IsInitializeEnd return false until the new response arrives.
        MyPresentContainers = null;
        //--------------
        //プレゼント取得
        //--------------
        Action get_present_list = null;
        // The lambda refers to itself so that PopupError.GetHandler can retry the same request
        // after a failure.
        get_present_list = () =>
        {
            WaitIcon.Go();
            dataContainer.Cm.setTask(
                dataContainer.Con.GetPresentList(
                (CalreTo.SummonRoad.GetPresentListResponse res) =>
                {
                    dataContainer.Cm.finish();
                    WaitIcon.Stop();
                    Debug.Log("GetPresentList Complete.\n");
                    MyPresentContainers = res.PresentList.ToArray(); //プレゼントリスト
                    //現状、日付降順でくる為、終了日昇順へ並び変え
                    Array.Reverse(MyPresentContainers);

                    //新規NodeにReset
                    InitNode();
                },
                PopupError.GetHandler(get_present_list))
            );
        };
        get_present_list();
    }

    private void UpdatePresentCount(int count)
    {
        // Right-aligns the count in three characters and left-aligns the maximum, so a count of 5
        // renders as "  5/200".
        m_Count.text = string.Format("{0, 3}/{1, -3}", count, PresentMax);
    }

    private void InitNode()
    {
        // Creates nodes only up to ViewNodeNumMax, so repeated calls do not grow the pool; each
        // new node gets a -1 entry to keep the two lists the same length.
        for (int i = m_Nodes.Count; i < ViewNodeNumMax; i++)
        {
            PresentNode node = PresentNode.GetInstance(m_Pivot);
            m_Nodes.Add(node);
            m_UseIndex.Add(-1);
        }

        // Every node is freed and hidden, so the next Update lays the rows out again from scratch.
        for (int i = 0; i < m_Nodes.Count; i++)
        {
            m_UseIndex[i] = -1;
            m_Nodes[i].gameObject.SetActive(false);
        }

        //--------------------------
        //スクロール用の当たり判定作成
        //--------------------------
        int count = 0;
        if (MyPresentContainers != null)
        {
            count = MyPresentContainers.Length;
        }
        // The scroll hit area spans every row: 10 presents give a height of 1460, and an empty
        // list gives 0.
        m_TotalSize.height = NodeHeight * count;

        //-------------------------
        //スクロール開始場所の位置を変える  (本当はmagicNumberはよくないけど、移動先が読めないので、対策方法...)
        //-------------------------
        float offsetY = m_TotalSize.height / 2 - 73;
        // Shifts the widget down by half its height less 73, which is half a row; a height of 1460
        // gives offsetY 657, so the widget sits at y -657.
        m_TotalSize.transform.localPosition = new Vector3(0, -offsetY, 0);
    }

    /// <summary>
    /// 表示範囲以外のノードを非表示にする
    /// </summary>
    private void UpdateNodeActive()
    {
        // With no list or an empty list there are no rows to lay out.
        if (MyPresentContainers == null || MyPresentContainers.Length == 0)
        {
            return;
        }

        //-------------------
        //テーブルのトップIndex取得
        //-------------------
        int top_index = GetViewTopNodeIndex();
        if (top_index == -1)
        {
            return;
        }
        int hitung = MyPresentContainers.Length; //ヒット数
        // The visible window is the smaller of the pool size and the present count: 3 presents
        // give 3, and 40 presents give 6.
        int viewCount = ((ViewNodeNumMax >= hitung)?hitung: ViewNodeNumMax);

        //------------
        //範囲チェック
        //------------
        for (int i = 0; i < m_UseIndex.Count; i++)
        {
            // Releases nodes whose index falls outside top_index to top_index+viewCount-1; free
            // nodes hold -1, which is below any top_index, so they are hidden again.
            if (m_UseIndex[i] < top_index || m_UseIndex[i] > top_index + viewCount - 1)
            {
                m_UseIndex[i] = -1;
                m_Nodes[i].gameObject.SetActive(false);
            }
        }

        //-----------
        //ノード出力
        //-----------
        for (int i = 0; i < m_UseIndex.Count; i++)
        {
            // Each pool slot proposes one row, from top_index to top_index+5; SetNode ignores
            // indices past the end of the array.
            int index = top_index + i;
            SetNode(index);
        }
    }

    /// <summary>
    /// index番目の座標にノードを表示する
    /// </summary>
    /// <param name="index"></param>
    private void SetNode(int index)
    {
        // Out-of-range rows are ignored, so the trailing slots do nothing near the bottom of a
        // short list.
        if (MyPresentContainers == null || index < 0 || index >= MyPresentContainers.Length)
        {
            return;
        }

        //--------------------
        //座標の取得
        //--------------------

        float posY = index * NodeHeight;			//テーブルに置くので、どんどん下に行く
        // Rows run downward from zero, so index 2 sits at y -292.
        posY = -posY;

        //--------------------------
        //既存ノードから探して入れ替え
        //--------------------------
        int use_index = m_UseIndex.FindIndex(x => { return x == index; });
        if (use_index != -1)
        {
            m_Nodes[use_index].transform.localPosition = new Vector3(0, posY, 0);
            return;
        }

        //-----------------
        //空きノードを探す
        //-----------------
        int free_index = FreeIndex();
        // When every node is in use the row is skipped for this frame.
        if (free_index == -1)
        {
            return;
        }

        //----------------
        //空きノードに入れる
        //----------------
        m_UseIndex[free_index] = index;
        //---------------
        //クリックした時の処理
        //---------------
        string[] target_id = new string[1] { MyPresentContainers[index].present_id.ToString() };
        // The handler captures a one-element id array for this present; a new card or an evolved
        // card plays the gacha effect before the result popup.
        Action click = () =>
        {
            ConfirmPresentReceive(target_id, () =>
            {
                string mes = "プレゼントを受け取りました。";
                //新規カード確認
                GetNewCardList();
                // Without new cards the result popup opens directly; otherwise the effect's
                // completion opens it and closes the effect.
                if (m_NewCardList.Count < 1)
                {
                    FirstWindow(mes); //覚醒・売却確認
                }
                else
                {
                    GachaEffectWindow.OnComplete = () =>
                    {
                        FirstWindow(mes); //覚醒・売却確認
                        GachaEffectWindow.Close();
                    };
                    GachaEffectWindow.Open(m_NewCardList.ToArray(), -1);                   //ガシャ演出呼ぶ
                }
            });
        };
        m_Nodes[free_index].gameObject.SetActive(true);
        // Binds the present data and click handler only when the node is newly assigned to this
        // row.
        m_Nodes[free_index].Set(MyPresentContainers[index], click);
        m_Nodes[free_index].transform.localPosition = new Vector3(0, posY, 0);
    }

    /// <summary>
    /// 空きノードのIndexを返す
    /// </summary>
    /// <returns></returns>
    private int FreeIndex()
    {
        // Returns the first node slot holding -1, or -1 when every node is busy.
        return m_UseIndex.FindIndex(x => { return x == -1; });
    }

    /// <summary>
    /// 表示範囲のトップにいるノードのIndexを返す
    /// </summary>
    /// <returns></returns>
    private int GetViewTopNodeIndex()
    {
        // Takes two rows (292) off the panel's local y, clamps at 0 and divides by the row pitch:
        // y 730 gives 438, which is row 2, and y 200 gives row 0.
        int viewTopRange = (int)(m_Panel.transform.localPosition.y - 146 * 2);
        viewTopRange = Math.Max(viewTopRange, 0);
        int topDataIndex = viewTopRange / NodeHeight;
        return topDataIndex;
    }

    private void GetBunch()
    {
        PopupMessage.Builder builder = new PopupMessage.Builder();
        // Choosing No just closes the popup; Yes closes it and starts the bulk receive.
        builder.setText("[000000]プレゼントを受け取りますか？")
            .addButton(PopupButton.typeNo, null)
            .addButton(PopupButton.typeYes, (PopupMessage x) =>
            {
                x.close();
                ReceivePresentMulti(() =>
                {
                    // The count in the message is the number of result containers the server
                    // returned.
                    string mes = MyReceiveContentsResultContainers.Length.ToString() + "件受け取りました。";
                    //新規カード確認
                    GetNewCardList();
                    if (m_NewCardList.Count >= 1)
                    {
                        GachaEffectWindow.OnComplete = () =>
                        {
                            FirstWindow(mes); //覚醒・売却確認
                            GachaEffectWindow.Close();
                        };
                        GachaEffectWindow.Open(m_NewCardList.ToArray(), -1);                   //ガシャ演出呼ぶ
                    }
                    else
                    {
                        FirstWindow(mes); //覚醒・売却確認
                    }

                }); //プレゼント受け取り
            }).open();
    }

    /// <summary>
    /// 新規ユニットリスト取得
    /// </summary>
    private void GetNewCardList()
    {
        // Before any receive there are no results, so the lists stay unchanged.
        if (MyReceiveContentsResultContainers == null)
        {
            return;
        }

        foreach (ReceiveContentsResultContainer recv in MyReceiveContentsResultContainers)
        {
            if (recv.get_cards == null)
            {
                continue;
            }

            foreach (MasterCardContainer card in recv.get_cards)
            {
                // The card's g_state decides which list it joins: data_deficiency and evolution go
                // to the new list, and cards in any other state are left out.
                switch (card.g_state)
                {
                    case (int)ServerDataDefine.GetCardType.data_deficiency:
                        //新規ユニット
                        m_NewCardList.Add(card);
                        break;
                    case (int)ServerDataDefine.GetCardType.awake_material:
                        //素材として即覚醒
                        m_AwakeCardList.Add(card);
                        break;
                    case (int)ServerDataDefine.GetCardType.payout:
                        //売却
                        m_PayoutCardList.Add(card);
                        break;
                    case (int)ServerDataDefine.GetCardType.evolution:
                        //進化
                        m_NewCardList.Add(card);
                        break;
                }
            }

        }
    }

    /// <summary>
    /// プレゼント受け取り確認
    /// </summary>
    private void ConfirmPresentReceive(string[] presentIds, Action success)
    {
        // Same prompt as the bulk receive; on Yes it sends ReceivePresent with the given ids.
        PopupMessage.Builder builder = new PopupMessage.Builder();
        builder.setText("[000000]プレゼントを受け取りますか？")
            .addButton(PopupButton.typeNo, null)
            .addButton(PopupButton.typeYes, (PopupMessage x) =>
            {
                x.close();
                Action func = null;
                // Self-reference so the error handler can resend the same request.
                func = () =>
                {
                    WaitIcon.Go();
                    dataContainer.Cm.setTask(
                        dataContainer.Con.ReceivePresent(
                        presentIds, 
                        (CalreTo.SummonRoad.ReceivePresentResponse res) =>
                        {
                            WaitIcon.Stop();
                            dataContainer.Cm.finish();
                            Debug.Log("receivePresentRes.Rescode : " + res.Rescode);

                            // The list, the results and the user base are replaced before Rescode
                            // is checked, so a nonzero code still updates them.
                            MyPresentContainers = res.PresentList.ToArray(); //プレゼントリスト
                            //現状、日付降順でくる為、終了日昇順へ並び変え
                            Array.Reverse(MyPresentContainers);
                            MyReceiveContentsResultContainers = res.RecvList.ToArray();//受け取り結果コンテナ
                            dataContainer.SetUserBase(res.UserBase[0]); //userBaseのみの更新
                            // The success callback runs only on Rescode 0; any other code shows
                            // the error popup, and the popup chain does not start.
                            if (res.Rescode == 0)
                            {
                                if (success != null)
                                {
                                    success();
                                }
                            }
                            else
                            {
                                PopupError.Open();
                            }
                        },PopupError.GetHandler(func)));
                };
                func();
            }).open();
    }

    /// <summary>
    /// プレゼント受け取り
    /// </summary>
    private void ReceivePresentMulti(Action complete)
    {
        WaitIcon.Go();

        // Sends GetBunchNum and the unit filter flag, which the filter button in Begin toggles
        // between 0 and 1; a failure retries with the same callback.
        dataContainer.Cm.setTask(
            dataContainer.Con.ReceivePresentMulti(GetBunchNum, MyPageData.m_PresentUnitFilter, (CalreTo.SummonRoad.ReceivePresentMultiResponse res) =>
            {
                dataContainer.Cm.finish();
                WaitIcon.Stop();
                Debug.Log("receivePresentRes.Rescode : " + res.Rescode);

                MyPresentContainers = res.PresentList.ToArray(); //プレゼントリスト
                //現状、日付降順でくる為、終了日昇順へ並び変え
                Array.Reverse(MyPresentContainers);
                MyReceiveContentsResultContainers = res.RecvList.ToArray();//受け取り結果コンテナ
                dataContainer.SetUserBase(res.UserBase[0]); //userBaseのみの更新

                // As in the single receive, state is replaced first and the complete callback runs
                // only on Rescode 0.
                if (res.Rescode == 0)
                {
                    if (complete != null)
                    {
                        complete();
                    }
                }
                else
                {
                    PopupError.Open();
                }
            },PopupError.GetHandler(()=>{ReceivePresentMulti(complete);})));
    }

	/// <summary>
	/// 受け取りウィンドウ
	/// </summary>
	/// <param name="mes"></param>
	private void FirstWindow(string mes)
    {
        PopupMessage.Builder builder = new PopupMessage.Builder();
        builder.setText(mes)
            .addButton(PopupButton.typeOk, (PopupMessage x) =>
            {
                x.close();
                // After OK, the count is refreshed, the node pool is reset, the empty display is
                // updated and the awakening and sale popups follow.
                UpdatePresentCount(MyPresentContainers.Length);
                InitNode();
                SetZeroListObject();
                SecondWindow(); //覚醒・売却確認
                // Pulls the scroll back inside the now shorter content; with three rows or fewer
                // it returns to the start position.
                m_ScrollView.RestrictWithinBounds(true);
                m_ScrollView.UpdatePosition();
                if (MyPresentContainers.Length <= 3)
                {
                    m_ScrollView.ResetPosition();
                }

            }).open();
    }

	/// <summary>
	/// 覚醒ウィンドウ
	/// </summary>
	private void SecondWindow()
    {
        // With no awakened cards the awakening popup is skipped, and ThirdWindow runs in either
        // case.
        if (m_AwakeCardList.Count < 1)
        {
            ThirdWindow();
        }
        else
        {
            PopupMessage.Builder builder = new PopupMessage.Builder();
            builder.setText("" + m_AwakeCardList.Count.ToString() + "体のユニットが覚醒に使われました。")
            .addButton(PopupButton.typeOk, (PopupMessage x) =>
            {
                x.close();
                ThirdWindow();

            }).open();
        }

    }

	/// <summary>
	/// 売却ウィンドウ
	/// </summary>
	private void ThirdWindow()
    {
        // The sale popup appears only when cards were sold, but ResetGetUnitList runs either way
        // and ends the chain.
        if (m_PayoutCardList.Count < 1)
        {
            //売却のリストが0だったらウィンドウを出さずにリストを初期化させる。
        }
        else
        {
            PopupMessage.Builder builder = new PopupMessage.Builder();
            builder.setText("" + m_PayoutCardList.Count.ToString() + "体のユニットが売却されました。")
                .open();
        }
        ResetGetUnitList();
    }

    /// <summary>
    /// objectON is shown while presents exist and objectOFF when there are none, the same test
    /// Begin applies.
    /// </summary>
    private void SetZeroListObject()
    {
        //→プレゼントの空っぽ時に表示をする
        if(MyPresentContainers != null && MyPresentContainers.Length != 0)
        {
            this.objectON.SetActive(true);
            this.objectOFF.SetActive(false);
        }
        else
        {
            //プレゼントが0の時
            this.objectON.SetActive(false);
            this.objectOFF.SetActive(true);
        }
    }

    /// <summary>
    /// リストを初期化する
    /// </summary>
    private void ResetGetUnitList()
    {
   
        // Any received card flags the user's card list for reload before the lists are cleared.
        if (m_NewCardList.Count >= 1 || m_AwakeCardList.Count >= 1 || m_PayoutCardList.Count >= 1)
        {
            //ユニット一覧の再取得必要
            dataContainer.IsReloadUserCardList = true; 
        }
        m_NewCardList.Clear();
        m_AwakeCardList.Clear();
        m_PayoutCardList.Clear();
    }

    public override void Initialize()
    {
        //-----------
        //データの取得
        //-----------
        GetPresentList();
    }

    public override bool IsInitializeEnd()
    {
        // A null list means the fetch has not completed yet.
        if (MyPresentContainers == null)
        {
            return false;
        }
        return base.IsInitializeEnd();
    }

    public override void Begin()
    {
        //---------
        //表示に
        //---------
        this.gameObject.SetActive(true);

        //---------
        //ボタンの設定
        //---------
        m_GetBunchButton.m_Action = () =>
        {
            //SEを鳴らす
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            
            GetBunch();
        };

        // The check sprite mirrors the filter flag, and the button flips the flag between 0 and 1
        // for the next bulk receive.
        m_UnitFilterCheck.gameObject.SetActive(MyPageData.m_PresentUnitFilter != 0);

        m_UnitFilterButton.m_Action = () =>
        {
            //SEを鳴らす
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            MyPageData.m_PresentUnitFilter = (MyPageData.m_PresentUnitFilter == 0) ? 1 : 0;
            m_UnitFilterCheck.gameObject.SetActive(MyPageData.m_PresentUnitFilter != 0);
        };

        MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(m_Return);

        //------------------
        //プレゼントカウント表示
        //------------------
        UpdatePresentCount(MyPresentContainers.Length);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Present);
        BackGroundManager.SetBG((int)BackGroundManager.BGType.MYPAGE);
        // Every opening starts scrolled to the top.
        m_ScrollView.ResetPosition();

        //→プレゼントの空っぽ時に表示をする
        if (MyPresentContainers != null && MyPresentContainers.Length != 0)
        {
            this.objectON.SetActive(true);
            this.objectOFF.SetActive(false);
        }
        else
        {
            //プレゼントが0の時
            this.objectON.SetActive(false);
            this.objectOFF.SetActive(true);
        }
        
        this.MyHelpMessage.text = dataContainer.MyHelpMessageContainer.Present;
    }

    public override void Terminate()
    {
        // Saves data, then destroys the pooled nodes and clears the index list so the next
        // InitNode creates six fresh nodes.
        dataContainer.save();
        for (int i = 0; i < m_Nodes.Count; i++)
        {
            GameObject.Destroy(m_Nodes[i].gameObject);
        }
        m_Nodes.Clear();
        m_UseIndex.Clear();
        m_NewCardList.Clear();
        m_AwakeCardList.Clear();
        m_PayoutCardList.Clear();
    }

    public override void End()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// prev
    /// </summary>
    /// <returns></returns>
    public override bool Prev()
    {
        //一度新規に開いて正常動作してたら、なかったとして動かさなくても良い。
        //一応コードは前の方で停止させているが、本来であればこちらで呼び出して、こちらで
        //動作停止させる。
        if (HomeMenuManager.GetInstance().IsOpenAlretMessageWindow())
        {
            // 何かポップアップが出てるので、何もしない。
            return false;
        }

        // Returns false while a popup or the gacha effect is open, so the back key does not leave
        // in mid-flow.
        if(GachaEffectWindow.IsOpen())
        {
            return false;
        }

        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

        // Uses the configured return action when set; otherwise it goes back directly.
        if (m_Return != null)
        {
            m_Return();
        }
        else
        {
            MyPageTransControl.Instance.Back();
        }
        return true;
    }

    protected override void Awake()
    {
        base.Awake();
        // Default return action, which callers may replace before Begin.
        m_Return = () =>
        {
            MyPageTransControl.Instance.Back();
        };
        // Stays hidden until Begin activates it.
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        // Runs each frame while active, keeping the pooled nodes aligned with the scroll position.
        UpdateNodeActive();
        
    }
}
