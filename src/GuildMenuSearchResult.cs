/*
 * Shows the guilds returned by a recruiting-guild search and lets the player join or apply to one.
 * Initialize sends the search word, policy, join limit and a mode flag to the server and fills
 * m_LocalClanRecruitList. m_NotResetList skips the request so a return keeps the old list and
 * scroll position. Begin creates up to eight pooled GuildNode objects and sizes the content
 * widget. Each frame, UpdateNodeActive binds the rows in view to free nodes, tracked in
 * m_UseNodeIndex. A successful application removes that guild and forces the rows to rebind.
 */
using System;
using System.Collections.Generic;
using CalreTo;
using CalreTo.SummonRoad;
using LitJson;
using LitJson.CalreTo;
using UnityEngine;

//ギルド検索結果メニュータップ時生成されるメニュー
public class GuildMenuSearchResult : MenuBaseSingleton<GuildMenuSearchResult>
{
	#region フィールド
	const int ViewNodeNumMax = 8;                   // 一度に表示する最大ノード数
	const int NodeHeight = 150;                             //ノードの高さ
	[SerializeField]
	UIScrollView m_Pivot;                                   //スクロール位置のリセット用
	List<GuildNode> m_Nodes = new List<GuildNode>();        //結果のプレハブ
	[SerializeField]
	UIPanel m_Panel;	//中身を上下させるときの基準表示パネル
	[SerializeField]
	UIWidget m_Widget;	//中身を上下させるときの全体の大きさ調整パネル
	int[] m_UseNodeIndex;                                   //m_Nodes[x]が表示しているデータのindex（未使用は-1）

	/// <summary>
	/// SearchMode, SearchWord, Plan and AddLimit are public and read by Initialize, so they must be
	/// set before it runs.
	/// </summary>
	public Mode SearchMode;                 // 検索モード
    public string SearchWord;               // 検索ワード
    public int Plan;                                        // 検索条件（方針）
    public int AddLimit;                            // 検索条件（加入制限）
    public Action m_ReturnAction;	// 戻るボタンの動作

    /// <summary>
    /// Cleared by Awake and End, so it affects only the entry right after it is set.
    /// </summary>
    public bool m_NotResetList;		// 戻ってきたときにリストをリセットしない
    bool m_IsGetRecruitClan;                            // 募集中ギルドを取得したかどうか
	[SerializeField]
	UnityEngine.GameObject objectOFF;           //検索がヒットしないときに表示する
    List<ClanListContainer> m_LocalClanRecruitList = new List<ClanListContainer>();        //取得した募集中ギルドリスト
    
    // 検索モード
    public enum Mode { Conditions, AtRandom }
	#endregion

	#region プレハブ生成
	//プレハブデータ取得用
	public static GuildMenuSearchResult GetInstance()
	{
		return MenuBaseSingleton<GuildMenuSearchResult>.GetInstance("Prefabs/MyPage/Guild/GuildSearchResultMenu");
	}
	public MenuManagerBase Manager { get { return GuildMenu.GetInstance(); } }
	protected override void Awake()
	{
		base.Awake();

        m_NotResetList = false;

		// 初期化
		this.gameObject.SetActive(false);
	}
	#endregion

	public override void Initialize()
	{
		// Keeping the list means nothing is fetched and the menu counts as already initialized.
		if (m_NotResetList)
		{
            m_IsGetRecruitClan = true;
		}
		else
		{
            m_LocalClanRecruitList.Clear();
            m_IsGetRecruitClan = false;

            // 募集中のギルドのみ取得
            int mode = 0;

            // Conditions is sent as mode 0 and AtRandom as mode 1.
            if (SearchMode == Mode.Conditions)
            {
                mode = 0;
            }
            else
            {
                mode = 1;
            }

            Action get_recruit_clan = null;

            // The lambda refers to itself so PopupError.GetHandler can retry the same request from
            // an error popup.
            get_recruit_clan = () =>
            {
                // ウエイトアイコン開始
                WaitIcon.Go(0.8f);

                dataContainer.Cm.setTask(
                        dataContainer.Con.GetRecruitClanList(
                                SearchWord,
                                Plan,
                                AddLimit,
                                mode,
                                (getRecruitClanListRes) =>
                                {
                                    Debug.Log("GetRecruitClan Complete.\n");

                                    // A null ClanList leaves the list empty, but the flag is still
                                    // raised, so the menu opens showing no rows.
                                    if (getRecruitClanListRes.ClanList != null)
                                    {
                                        dataContainer.ClanRecruitList = getRecruitClanListRes.ClanList.ToArray();

                                        // ローカルに加える
                                        m_LocalClanRecruitList.AddRange(dataContainer.ClanRecruitList);
                                    }

                                    dataContainer.Cm.finish();

                                    // ウエイトアイコン停止
                                    WaitIcon.Stop();
                                    m_IsGetRecruitClan = true;

                                },
                                PopupError.GetHandler(get_recruit_clan),
                                () =>
                                {
                                    //キャンセル時の処理
                                }, WaitIcon.Progress
                        )
                );
            };
            // 一発取得
            get_recruit_clan();
        }
	}

	// 初期化が終わったか
	public override bool IsInitializeEnd()
	{
		// Unlike the scout menu, the base class result is not consulted.
		return m_IsGetRecruitClan;
	}

	//このメニューがアクティブになったとき
	public override void Begin()
	{
		this.gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.SearchGuildResult);

		//戻るボタンの設定
		MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAction);

		// ノードの生成
		GuildNode node;
		// Nodes are never destroyed in End here, so after the first Begin this loop creates
		// nothing.
		for (int i = m_Nodes.Count; i < ViewNodeNumMax; ++i)
		{
			node = GuildNode.GetInstance(m_Panel.transform);
			m_Nodes.Add(node);
		}
        
        // ノード分のindex配列を確保しておく
        int nodeNum = m_Nodes.Count;
        m_UseNodeIndex = new int[nodeNum];

        // Every node is freed so Update rebinds the rows from scratch against the current list.
        for (int i = 0; i < m_UseNodeIndex.Length; ++i)
		{
			m_Nodes[i].gameObject.SetActive(false);
			m_UseNodeIndex[i] = -1;
		}

        // 全体の大きさを調整する
        TotalSizeAdjust();

        // When returning with a kept list, the scroll position is left where it was.
        if(!m_NotResetList)
        {
            // スクロール位置をリセット
            m_Pivot.ResetPosition();
        }

		// The empty-result object is decided once here from the shared
		// dataContainer.ClanRecruitList, not updated per frame.
		if (dataContainer.ClanRecruitList != null && dataContainer.ClanRecruitList.Length > 0)
		{
			objectOFF.SetActive(false);
		}
		else
		{
			objectOFF.SetActive(true);
		}
    }

    // 全体の大きさを調整する
    void TotalSizeAdjust()
    {
        // リストの件数に合わせて高さを設定
        m_Widget.height = NodeHeight * m_LocalClanRecruitList.Count;
        // Subtracting 75, half of NodeHeight, aligns the widget with row 0 at y = 0. For example,
        // 4 guilds give a height of 600, adjust_pos = 300 - 75 = 225 and a widget y of -225.
        float adjust_pos = m_Widget.height / 2 - 75;
        m_Widget.transform.localPosition = new Vector3(0, -adjust_pos, 0);
    }

	//メニューの終了時の処理
	public override void End()
	{
        m_NotResetList = false;
        this.gameObject.SetActive(false);
	}

	//使用していないノードのindexを取得
	int GetFreeNodeIndex()
	{
		for (int i = 0; i < m_UseNodeIndex.Length; ++i)
		{
			if (m_UseNodeIndex[i] == -1)
			{
				return i;
			}
		}
		return -1;
	}

	//現在ウインドウに映っている一番上のデータのindexを取得
	//データがないときは-1
	int GetViewTopNodeIndex()
	{
		if (m_LocalClanRecruitList.Count < 1)
		{
			return -1;
		}

		// パネルの位置から先頭のindexを求める
		int offset_y = (int)m_Panel.transform.localPosition.y - 300;
		if (offset_y < 0)
		{
			offset_y = 0;
		}
		int topIndex = offset_y / NodeHeight;

		return topIndex;
	}

	//そのデータがすでに表示されているか
	bool IsViewDataIndex(int data_index)
	{
		for (int i = 0; i < m_UseNodeIndex.Length; ++i)
		{
			if (m_UseNodeIndex[i] == data_index) { return true; }
		}
		return false;
	}

	//ウインドウ上に映っているノードだけアクティブにする
	void UpdateNodeActive()
	{
		int topIndex = GetViewTopNodeIndex();
		if (topIndex == -1) { return; }

		// 表示するノード数を求める
		int addViewNum = m_LocalClanRecruitList.Count;
		int addNodeNum = (ViewNodeNumMax >= addViewNum) ? addViewNum : ViewNodeNumMax;
		for (int i = 0; i < m_UseNodeIndex.Length; ++i)
		{
			// 表示範囲外のノードは非アクティブにする
			if (m_UseNodeIndex[i] < topIndex || (topIndex + addNodeNum - 1) < m_UseNodeIndex[i])
			{
				m_UseNodeIndex[i] = -1;
				m_Nodes[i].gameObject.SetActive(false);
			}
		}

		// 表示範囲のデータをノードに設定する
		for (int i = 0; i < m_UseNodeIndex.Length; ++i)
		{
			// Tries one row per node, eight from topIndex; indexes past the end of the list are
			// rejected in SetNode.
			int dataIndex = topIndex + i;
			SetNode(dataIndex);
		}
	}

	//データをノードに設定する
	void SetNode(int data_index)
	{
		if (data_index >= m_LocalClanRecruitList.Count) { return; }

		// すでにそのindexのデータが配置されていたら何もしない
		if (IsViewDataIndex(data_index)) { return; }

		// 空いているノードを取得
		int nodeIndex = GetFreeNodeIndex();
		if (nodeIndex == -1) { return; }

		// 加入するギルド
		var recruit_clan = m_LocalClanRecruitList[data_index];

		Action execute_recruit = () =>
		{

			// add_limit 0 joins directly and moves to the guild top on success; any other value
			// sends an application instead.
			if(recruit_clan.add_limit == 0)
            {
                // ギルド加入ポップアップ
                PopupGuildJoin.Builder join = new PopupGuildJoin.Builder();
                join.setIsApplication(false)
                    .setName(recruit_clan.name)
                    .setClanId(recruit_clan.clan_id)
                    .setSuccess(() =>
                    {
                        MyPageTransControl.Instance.Trans("GuildTopMenu", null);
                    }).open();
            }
            else
            {
                // ギルド加入申し込みポップアップ
                PopupGuildJoin.Builder join = new PopupGuildJoin.Builder();
                join.setIsApplication(true)
                    .setName(recruit_clan.name)
                    .setClanId(recruit_clan.clan_id)
                    .setSuccess(() =>
                    {
						//申し込んだギルドをリストから削除
						m_LocalClanRecruitList.Remove(recruit_clan);

						// After the removal, the later rows shift up by one index, so every node
						// is freed and the next Update rebinds them at their new positions.
						for (int i = 0; i < m_UseNodeIndex.Length; ++i)
						{
							m_Nodes[i].gameObject.SetActive(false);
							m_UseNodeIndex[i] = -1;
						}

                        // 全体の大きさを調整し直す
                        TotalSizeAdjust();
                    }).open();
            }
		};

		// プレハブのデータ設定
		var clan_data = m_LocalClanRecruitList[data_index];
		long user_id = m_LocalClanRecruitList[data_index].leader_user_id;

		//詳細表示用
		System.Action OnDetailInfo = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("OtherProfileMenuID", user_id);
		};

		// ノードを配置
		m_UseNodeIndex[nodeIndex] = data_index;
		m_Nodes[nodeIndex].gameObject.SetActive(true);
		// Passes false as the fourth argument, where the scout menu passes true, and gives the
		// detail button its own window of guild, master and emblem links.
		m_Nodes[nodeIndex].Set(clan_data, execute_recruit, OnDetailInfo, false, ()=>
		{
			// ギルド情報
			System.Action GuildInfo = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				if(clan_data.clan_id == dataContainer.UserBase.clan_id)
				{
					MyPageTransControl.Instance.Trans("GuildMemberMenu", null);
				}
				else
				{
					MyPageTransControl.Instance.Trans("OtherGuildMemberMenuID", clan_data.clan_id);
				}
			};

			// マスター情報
			System.Action MasterInfo = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				if(clan_data.leader_user_id == dataContainer.UserBase.user_id)
				{
					//自分のプロフィールへ
					MyPageTransControl.Instance.Trans("MyProfileMenu", null);
				}
				else
				{
					MyPageTransControl.Instance.Trans("OtherProfileMenuID", clan_data.leader_user_id);
				}
			};

			// エンブレム情報
			System.Action EmblemInfo = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				if(clan_data.clan_id != -1)
				{
					MyPageTransControl.Instance.Trans("GuildEmblemMenuID", clan_data.clan_id);
				}
			};

			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			GuildDetailInfoWindow.Open(clan_data, GuildInfo, MasterInfo, EmblemInfo);

		});

		// ノードの位置
		float y = data_index * NodeHeight;
		// Placed one NodeHeight per row downward, matching the widget layout from TotalSizeAdjust.
		m_Nodes[nodeIndex].transform.localPosition = new Vector3(0, -y, 0);
	}

	//毎フレーム更新
	void Update()
	{
		// Binding runs every frame so rows follow the scroll position.
		UpdateNodeActive();
	}

	bool PopupCheck()
	{
		if (PopupBase.PopupBaseTotal() > 0)
		{
			return true;
		}
		return false;
	}
	
    //戻るボタンを押したときの処理
	public override bool Prev()
	{
		if (PopupCheck() == false)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            // A null return action falls back to the previous menu; an open popup blocks both, and
            // false is returned.
            if (m_ReturnAction != null)
			{
				// 設定されている戻る動作を実行
				m_ReturnAction();
			}
			else
			{
				// 前のメニューに戻る
				MyPageTransControl.Instance.Back();
			}
			return true;
		}
		return false;
	}
}
