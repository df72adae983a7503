/*
 * Shows the clans that have scouted the player as a pooled list of rows and lets the player accept
 * one. Initialize starts the server request that fills m_LocalClanList, and IsInitializeEnd holds
 * the menu until the reply sets m_IsGetScoutClan. Begin creates up to eight GuildNode objects and
 * sizes the content widget. Each frame, Update works out which rows are in view and binds them to
 * free nodes through SetNode, with m_UseNodeIndex recording which row each node shows. Accepting a
 * scout sends the answer, then either moves to the guild top or reloads the list.
 */
using System;
using System.Collections.Generic;
using CalreTo;
using CalreTo.SummonRoad;
using LitJson;
using LitJson.CalreTo;
using UnityEngine;

//ギルドのスカウト中モードメニュー
public class GuildMenuScoutClan : MenuBaseSingleton<GuildMenuScoutClan>
{
	#region フィールド
	const int ViewNodeNumMax = 8; // 一度に表示する最大ノード数
	const float NodeHeight = 150f;  //ノードの高さ
	List<GuildNode> m_Nodes = new List<GuildNode>(); //結果のプレハブ
	[SerializeField]
	UIPanel m_Panel;    //中身を上下させるときの基準表示パネル
	[SerializeField]
	UIWidget m_Widget;  //中身を上下させるときの全体の大きさ調整パネル
	[SerializeField]
	UIScrollView m_ScrollView;  //追加読み込みに使うScrollView
	[SerializeField]
	GameObject objectOFF;       //検索がヒットしないときに表示する
	/// <summary>
	/// Parallel to m_Nodes and reallocated in Begin, so its length always equals the node count at
	/// that moment.
	/// </summary>
	int[] m_UseNodeIndex;       //m_Nodes[x]が表示しているデータのindex（未使用は-1）
	List<ClanListContainer> m_LocalClanList = new List<ClanListContainer>();       //取得したギルドリスト
	/// <summary>
	/// Read by IsInitializeEnd; set to true only inside the success callback of the scout list
	/// request.
	/// </summary>
	bool m_IsGetScoutClan;      // スカウト中ギルドを取得したかどうか
	#endregion

	#region プレハブ生成
	//プレハブデータ取得用
	public static GuildMenuScoutClan GetInstance()
	{
		return MenuBaseSingleton<GuildMenuScoutClan>.GetInstance("Prefabs/MyPage/Guild/GuildScoutClanMenu");
	}
	public MenuManagerBase Manager { get { return GuildMenu.GetInstance(); } }
	/// <summary>
	/// Starting inactive keeps Update, which needs m_UseNodeIndex from Begin, from running before
	/// Begin activates the object.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// 初期化
		this.gameObject.SetActive(false);
	}
	#endregion

	// スカウト中のギルド取得
	void GetScoutClanHope()
	{
		// The list is emptied and the flag lowered before the request, so a reload never appends
		// to stale rows and the menu counts as loading until the reply arrives.
		m_LocalClanList.Clear();
		m_IsGetScoutClan = false;

		// Declared before being assigned so the lambda can pass itself to PopupError.GetHandler,
		// which lets an error popup retry the same request.
		Action scout_clan = null;

		scout_clan = () =>
		{
			// ウエイトアイコン開始
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetScoutClanList(
					(getScoutClanListRes) =>
					{
						Debug.Log("GetScoutClanList Complete.\n");

						// A null ClanList leaves both the shared dataContainer.ClanScoutList and
						// the local list untouched, and the request still counts as finished
						// below.
						if (getScoutClanListRes.ClanList != null)
						{
							dataContainer.ClanScoutList = getScoutClanListRes.ClanList.ToArray();

							// ローカルに加える
							m_LocalClanList.AddRange(dataContainer.ClanScoutList);
						}

						dataContainer.Cm.finish();

						// ウエイトアイコン停止
						WaitIcon.Stop();
						m_IsGetScoutClan = true;
					},
					PopupError.GetHandler(scout_clan),
					() =>
					{
						//キャンセル時の処理
					},
					WaitIcon.Progress
				)
			);
		};
		// 一発取得
		scout_clan();
	}

	// 初期化
	public override void Initialize()
	{
		GetScoutClanHope();
	}

	// 初期化が終わったか
	public override bool IsInitializeEnd()
	{
		// Initialization is not done until the scout list reply has arrived, whatever the base
		// class reports.
		if (!m_IsGetScoutClan) { return false; }
		return base.IsInitializeEnd();
	}

	// メニューのアクティブ状態が切り替わったとき
	public override void Begin()
	{
		this.gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.ScoutGuildHope);
		MenuStatusBar.GetInstance().SetReturnBar(() =>
		{
			MyPageTransControl.Instance.Back();
		});

		GuildNode node;
		// Starts from the current count, so nodes kept from an earlier Begin are reused and only
		// the missing ones up to ViewNodeNumMax are created.
		for (int i = m_Nodes.Count; i < ViewNodeNumMax; ++i)
		{
			node = GuildNode.GetInstance(m_Panel.transform);
			m_Nodes.Add(node);
		}

		// ノード分のindex配列を確保しておく
		int nodeNum = m_Nodes.Count;
		m_UseNodeIndex = new int[nodeNum];

		// Frees every node and resizes the widget for the current list before the first Update
		// binds rows.
		NodeReset();

		m_ScrollView.ResetPosition();
	}

	// ノードをリセットする
	void NodeReset()
	{
		for (int i = 0; i < m_UseNodeIndex.Length; ++i)
		{
			m_Nodes[i].gameObject.SetActive(false);
			m_UseNodeIndex[i] = -1;
		}
		// The widget spans every row. For example, 5 clans give a height of 750, adjust_pos = 375
		// - 75 = 300, and the widget sits at y = -300, covering row 0 at y = 0 through row 4 at y
		// = -600.
		m_Widget.height = ((int)NodeHeight * m_LocalClanList.Count);
		float adjust_pos = m_Widget.height / 2f - (NodeHeight / 2);
		m_Widget.transform.localPosition = new Vector3(0, -adjust_pos, 0);
	}

	//メニューが非アクティブになるとき
	public override void Terminate()
	{
		// Only hides the nodes; End is what destroys them and clears the list.
		NodeReset();
	}

	//メニューの終了時の処理
	public override void End()
	{
		for (int i = 0; i < m_Nodes.Count; i++)
		{
			Destroy(m_Nodes[i].gameObject);
		}
		m_Nodes.Clear();
		m_LocalClanList.Clear();
		this.gameObject.SetActive(false);
	}

	#region ノードの使用、Update更新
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

	//現在ウインドウに映っている一番上のノードのindexを取得
	int GetViewTopNodeIndex()
	{
		if (m_LocalClanList.Count == 0) { return -1; }

		// パネルの位置から先頭のindexを求める
		var offset_y = m_Panel.transform.localPosition.y - NodeHeight;
		var topIndex = (int)(offset_y / NodeHeight);
		if (topIndex < 0)
		{
			topIndex = 0;
		}
		else if (topIndex >= m_LocalClanList.Count)
		{
			topIndex = m_LocalClanList.Count - 1;
		}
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
		int addViewNum = m_LocalClanList.Count;
		// At most eight rows are bound; with 3 clans only 3 are.
		int addNodeNum = (ViewNodeNumMax >= addViewNum) ? addViewNum : ViewNodeNumMax;
		for (int i = 0; i < m_UseNodeIndex.Length; ++i)
		{
			// Free slots are skipped; a slot showing a row outside top … top + addNodeNum - 1 is
			// released so SetNode can reuse it. For example, with 20 clans and top 5, rows 5 to 12
			// stay.
			if (m_UseNodeIndex[i] == -1) { continue; }

			// 表示範囲外のノードは非アクティブにする
			if (m_UseNodeIndex[i] < topIndex || m_UseNodeIndex[i] >= topIndex + addNodeNum)
			{
				m_UseNodeIndex[i] = -1;
				m_Nodes[i].gameObject.SetActive(false);
			}
		}

		// 表示範囲のデータをノードに設定する
		for (int i = 0; i < addNodeNum; ++i)
		{
			// SetNode ignores rows that are past the end or already shown, so calling it every
			// frame for the whole range is cheap.
			int dataIndex = topIndex + i;
			SetNode(dataIndex);
		}
	}

	//データをノードに設定する
	void SetNode(int data_index)
	{
		if (data_index >= m_LocalClanList.Count) { return; }

		// すでにそのindexのデータが配置されていたら何もしない
		bool isView = IsViewDataIndex(data_index);
		if (isView) { return; }

		// 空いているノードを取得
		int nodeIndex = GetFreeNodeIndex();
		// No free node means all eight are busy, so the row waits for a later frame.
		if (nodeIndex == -1) { return; }

		// スカウトへの回答
		var execute_answer_scout = new Action<int>((index) =>
		{
			// The clan is looked up by index when tapped, so it reads the list as it stands at
			// that moment.
			var clan_data = m_LocalClanList[index];

			var ok_msg = new PopupMessage.Builder();
			ok_msg.setText("[ff0000]" + clan_data.name + "\n[000000]に加入しますか？");
			ok_msg.addButton(PopupButton.typeNo, null);
			ok_msg.addButton(PopupButton.typeYes, (x) =>
			{
				// Keeps the confirmation popup open while the answer request runs.
				x.delayClose();

				Action func = null;

				// Self-referencing for the same reason as the fetch lambda: the error handler can
				// resend the answer.
				func = () =>
				{
					//ウエイトアイコン開始
					WaitIcon.Go(0.8f);

					//スカウトの回答
					dataContainer.Cm.setTask(
						dataContainer.Con.AnswerScout(
							clan_data.clan_id.ToString(),
							1,
							(res) =>
							{
							//ウエイトアイコン停止
							WaitIcon.Stop();

							// データ保存
							dataContainer.Cm.finish();

							Debug.Log("AnswerScoutRes Complete.\n");

							Debug.Log("Rescode. " + res.Rescode);

							var msg1 = new PopupMessage.Builder();
							// Rescode 0 is success; the blocked code and every other code each get
							// their own failure text.
							if (res.Rescode == 0)
							{
								msg1.setTitle("完了").setText("[ff0000]" + clan_data.name + "\n[000000]に加入しました。");
								msg1.addButton(PopupButton.typeClose, (x2) =>
								{
									x2.close();
										// ギルドトップへ
										MyPageTransControl.Instance.Trans("GuildTopMenu", null);
								});
							}
							else if (res.Rescode == ResCode.typeClanBlockOccured)
							{
								msg1.setText("[ff0000]" + clan_data.name + "\n[000000]のギルドマスターにブロックされているため、\n加入できません。");
							}
							else
							{
								msg1.setText("[ff0000]" + clan_data.name + "\n[000000]の加入に失敗しました。");
							}

							// On any failure, closing the popup refetches the scout list and frees
							// all nodes, so the rows are rebuilt from the new reply.
							if (res.Rescode != 0)
							{
								msg1.addButton(PopupButton.typeClose, (x2) =>
								{
									x2.close();
										// 一発取得
										GetScoutClanHope();
									NodeReset();
								});
							}

							msg1.open();
						},
							PopupError.GetHandler(func),
							() =>
							{
							// キャンセルのコールバック.
							},
							WaitIcon.Progress
							)
					);

				};

				// ギルド返答(加入)を実行
				func();
			});
			ok_msg.open();
		});


		// プレハブのデータ設定
		var clan = m_LocalClanList[data_index];
		long user_id = clan.leader_user_id;

		System.Action OnDetailInfo = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("OtherProfileMenuID", user_id);
		};

		// ノードを配置
		m_UseNodeIndex[nodeIndex] = data_index;
		m_Nodes[nodeIndex].gameObject.SetActive(true);
		// Rows are stacked downward from the panel origin, one NodeHeight apart, so row 3 sits at
		// y = -450.
		m_Nodes[nodeIndex].transform.localPosition = new Vector3(0, -NodeHeight * data_index, 0);

		//ノードクリック時の動作
		m_Nodes[nodeIndex].Set(clan, () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			execute_answer_scout(data_index);
		}, OnDetailInfo, true, () =>
		{
			// Builds the detail window's three link actions each time the detail button is tapped.
			System.Action GuildInfo = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			//自ギルドかどうか
			if (clan.clan_id == dataContainer.UserBase.clan_id)
				{
					MyPageTransControl.Instance.Trans("GuildMemberMenu", null);
				}
				else
				{
					MyPageTransControl.Instance.Trans("OtherGuildMemberMenuID", clan.clan_id);
				}
			};

			System.Action MasterInfo = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			//マスターが自分かどうか
			if (clan.leader_user_id == dataContainer.UserBase.user_id)
				{
					//自分のプロフィールへ
					MyPageTransControl.Instance.Trans("MyProfileMenu", null);
				}
				else
				{
					MyPageTransControl.Instance.Trans("OtherProfileMenuID", clan.leader_user_id);
				}
			};

			System.Action EmblemInfo = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			//有効なギルドのときだけエンブレムへ
			if (clan.clan_id != -1)
				{
					MyPageTransControl.Instance.Trans("GuildEmblemMenuID", clan.clan_id);
				}
			};

			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The detail window receives the clan plus the guild, master and emblem actions
			// defined above.
			GuildDetailInfoWindow.Open(clan, GuildInfo, MasterInfo, EmblemInfo);
		});
	}

	//ポップアップチェック
	bool PopupCheck()
	{
		// True while any popup is open.
		if (PopupBase.PopupBaseTotal() > 0)
		{
			return true;
		}
		return false;
	}
	
	//戻るボタンを押したときの処理
	public override bool Prev()
	{
		// While a popup is open, the back request is left unhandled (false) so the menu does not
		// navigate under it.
		if (PopupCheck() == false)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
			return true;
		}
		return false;
	}

	//毎フレーム更新
	void Update()
	{
		UpdateNodeActive();

		// The empty-result object follows the shared dataContainer.ClanScoutList, not
		// m_LocalClanList, and is re-evaluated every frame.
		if (dataContainer.ClanScoutList != null && dataContainer.ClanScoutList.Length != 0)
		{
			objectOFF.SetActive(false);
		}
		else
		{
			objectOFF.SetActive(true);
		}

	}
	#endregion
}
